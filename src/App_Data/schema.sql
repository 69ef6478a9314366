CREATE TABLE admins (AId INTEGER PRIMARY KEY, username TEXT, password TEXT);
CREATE TABLE customers (CId INTEGER PRIMARY KEY, username TEXT, email TEXT, password TEXT);
CREATE TABLE products (PId INTEGER PRIMARY KEY, productname TEXT, quantity TEXT, price TEXT, imagepath TEXT);
CREATE TABLE orders (OId INTEGER PRIMARY KEY, CId INTEGER NOT NULL);
